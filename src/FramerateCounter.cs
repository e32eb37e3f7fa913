/*
 * Averages the frame rate over each pollingTime window by dividing the frames counted by the time
 * accumulated. It writes the rounded value to uiText and then resets both counters; for example,
 * 30 frames in 0.5 s shows 60.
 */
using TMPro;
using UnityEngine;

public class FramerateCounter : MonoBehaviour
{
    [Tooltip("刷新间隔")]
    public float pollingTime = 0.5f;

    public TextMeshProUGUI uiText;

    float _accumulatedDeltaTime;
    int _accumulatedFrameCount;

    void Update()
    {
        _accumulatedDeltaTime += Time.deltaTime;
        _accumulatedFrameCount++;

        if (_accumulatedDeltaTime >= pollingTime)
        {
            var framerate = Mathf.RoundToInt(_accumulatedFrameCount / _accumulatedDeltaTime);
            uiText.text = framerate.ToString();
            _accumulatedDeltaTime = 0;
            _accumulatedFrameCount = 0;
        }
    }
}
