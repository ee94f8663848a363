/*
 * Shows a resource icon whose sprite name comes from the enum. Example: StarPoint loads
 * "Emoji_StarPoint" from the textures bundle.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Emoji
{
    public enum EmojiID
    {
        HeartPoint,
        StarPoint,
    }

    /// <summary>
    /// A small resource icon.
    /// </summary>
    public class Icon : MonoBehaviour
    {
        public Image _Image;

        public void Display(EmojiID id)
        {
            _Image.sprite = MonoSingleton<AssetBundleManager>.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, $"Emoji_{id}");
        }
    }
}
