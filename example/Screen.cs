// The host's `screen`: each active object's path that shows something.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Screen
{
    /// <summary>
    /// Walks the tree depth-first and skips inactive subtrees. It prints one line per object that
    /// shows something, joining what each shown component contributes with commas.
    /// </summary>
    public static void Print(Transform node, string parentPath)
    {
        if (!node.gameObject.activeSelf)
            return;
        string path = parentPath + node.name;
        var shows = new List<string>();
        foreach (var component in node.GetComponents<Component>())
        {
            switch (component)
            {
                // Text is shown only if it is enabled and not empty.
                case Text text when text.enabled && text.text.Length > 0:
                    shows.Add($"text \"{text.text}\"" + Tint(text.color));
                    break;
                case TMPro.TextMeshProUGUI tmp when tmp.enabled && tmp.text.Length > 0:
                    shows.Add($"text \"{tmp.text}\"" + Tint(tmp.color));
                    break;
                // An image is shown only if it differs from a plain white full image: it has a
                // sprite, a partial fill, a tint or a grey material. For example, a fill of 0.25
                // with no sprite prints "fill 0.25".
                case Image image when image.enabled && (image.sprite != null || image.fillAmount < 1f || image.color != Color.white || IsGrey(image)):
                    shows.Add((image.fillAmount < 1f ? $"fill {image.fillAmount:0.00}" : "image") + (image.sprite != null ? $" {image.sprite.name}" : "")
                        + Tint(image.color) + (IsGrey(image) ? " grey" : ""));
                    break;
                // The played state comes first, then the name of every bool that is true. Null
                // entries are dropped.
                case Animator animator when animator.playedState != null || animator.bools.Any(x => x.Value):
                    shows.Add("animator " + string.Join(" ", animator.bools.Where(x => x.Value).Select(x => x.Key).Prepend(animator.playedState).Where(x => x != null)));
                    break;
                case Toggle toggle:
                    shows.Add(toggle.isOn ? "toggle on" : "toggle off");
                    break;
                // An index outside the child range prints nothing for the switch.
                case DisplayChildSwitchTool tool when tool._Index < node.childCount:
                    shows.Add($"switch shows {tool._Index} {node.GetChild(tool._Index).name}");
                    break;
            }
        }
        if (shows.Count > 0)
            Console.WriteLine($"{path}: {string.Join(", ", shows)}");
        foreach (Transform child in node)
            Print(child, path + "/");
    }

    /// <summary>
    /// An image counts as grey when its material's name ends with "Grey".
    /// </summary>
    private static bool IsGrey(Image image) => image.material != null && image.material.name.EndsWith("Grey");

    /// <summary>
    /// White gives no text and red gives " (red)". Any other colour with alpha below 1 gives, for
    /// example, " (alpha 0.5)". Everything else prints the colour's own string form.
    /// </summary>
    private static string Tint(Color color)
    {
        if (color == Color.white)
            return "";
        if (color == Color.red)
            return " (red)";
        return color.a < 1f ? $" (alpha {color.a:0.##})" : $" ({color})";
    }
}
