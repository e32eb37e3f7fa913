/*
 * Limits UGUI raycast hits on this Image to pixels where the sprite's alpha is above zero. The
 * screen point is mapped into the rect, normalized against the pivot and scaled into the sprite's
 * texture rect. The sprite is read once in Start, so later sprite changes are ignored.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace DORLABEX.UI
{
    /// <summary>
    /// 不规则形状，用于UGUI的图形射线判定
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(Image))]
    public class IrregularRaycastMask : MonoBehaviour, ICanvasRaycastFilter
    {
        private Sprite _sprite = null;

        private void Start()
        {
            _sprite = GetComponent<Image>().sprite;
        }

        public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
        {
            RectTransform r = (RectTransform)transform;
            Vector2 local;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(
                (RectTransform)transform, sp, eventCamera, out local);
            // This yields 0..1 across the rect. For example, with pivot 0.5, width 200 and local.x
            // -50, the result is (-50+100)/200 = 0.25.
            Vector2 normalizedPosition = new Vector2(
              (local.x + r.pivot.x * r.rect.width) / r.rect.width,
              (local.y + r.pivot.y * r.rect.height) / r.rect.height);
            Rect textureRect = _sprite.textureRect;
            var width = textureRect.width;
            var height = textureRect.height;
            // Adds the sprite's offset inside its texture. For example, with textureRect x 64,
            // width 128 and a normalized 0.25, the pixel is 64 + 32 = 96.
            var x = Mathf.FloorToInt(textureRect.x + width * normalizedPosition.x);
            var y = Mathf.FloorToInt(textureRect.y + height * normalizedPosition.y);
            var alpha = 0f;
            try
            {
                alpha = _sprite.texture.GetPixel(x, y).a;
            }
            catch (UnityException e)
            {
                Debug.LogException(e, this);
                Debug.LogError("Mask texture not readable, set your sprite to Texture Type 'Advanced' and check 'Read/Write Enabled'", this);
                // GetPixel throws on a texture that is not readable. The component then destroys
                // itself, so this raycast misses and later ones are no longer filtered by it.
                Destroy(this);
                return false;
            }
            return alpha > 0;
        }
    }
}
