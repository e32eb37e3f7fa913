// Stand-in for the third-party SlicedFilledImage UI component (a sliced image with a fill amount); not the real plug-in.
using UnityEngine;
using UnityEngine.UI;

public class SlicedFilledImage : Graphic
{
    [SerializeField, Range(0, 1)] float m_FillAmount = 1f;

    public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
}
