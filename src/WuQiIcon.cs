/*
 * Shows the sprite for a weapon type on the first child Image. Sprites are loaded from Resources
 * once per type and kept in a static dictionary shared by every icon.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WuQiIcon : MonoBehaviour
{
    /// <summary>
    /// The cache is keyed by the type's int value and lives for the whole run, shared across all
    /// instances.
    /// </summary>
    private static Dictionary<int, Sprite> _iconCache = new Dictionary<int, Sprite>();


    private Image _icon;

    public void SetIcon(WuQiType p_type)
    {
        if (_icon == null)
        {
            // The Image is looked up once. If none is found, the method does nothing.
            _icon = transform.GetComponentInChildren<Image>();
        }

        if (_icon != null)
        {
            if (!_iconCache.ContainsKey((int)p_type))
            {
                string _name = string.Empty;
                // A type without a case keeps the empty name, so the path becomes just "Image/".
                switch (p_type)
                {
                    case WuQiType.WuQI01:
                        _name = "f1";
                        break;
                    case WuQiType.WuQI02:
                        _name = "f2";
                        break;
                    case WuQiType.WuQI03:
                        _name = "f3";
                        break;
                    case WuQiType.WuQI04:
                        _name = "f4";
                        break;
                    case WuQiType.WuQI05:
                        _name = "f5";
                        break;
                    case WuQiType.WuQI06:
                        _name = "f6";
                        break;
                    case WuQiType.WuQI07:
                        _name = "f7";
                        break;
                    case WuQiType.WuQI08:
                        _name = "f8";
                        break;
                    case WuQiType.WuQI09:
                        _name = "f9";
                        break;
                    case WuQiType.WuQI10:
                        _name = "f10";
                        break;
                }

                // Resources.Load returns null when no sprite matches, and that null is cached too,
                // so a missing sprite is not looked up again for the same type.
                _iconCache.Add((int)p_type, Resources.Load("Image/" + _name, typeof(Sprite)) as Sprite);
            }
            _icon.sprite = _iconCache[(int)p_type];
        }
    }
}
