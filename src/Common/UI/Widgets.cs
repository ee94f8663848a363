/*
 * Small UI helpers. These include a child switcher, a pooled list that draws one reusable item per
 * datum, and an asset loader that maps a bundle name to a Resources folder. DynamicInfinityList
 * creates items but never destroys them; it hides the surplus and redraws the rest through
 * SetData.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIButton : Button
{
}

public class UIToggle : Toggle
{
    public void Toggle(bool isOn)
    {
        this.isOn = isOn;
    }
}

/// <summary>
/// Shows one child only.
/// </summary>
public class DisplayChildSwitchTool : MonoBehaviour
{
    public int _Index { get; private set; }

    public void Display(int index)
    {
        _Index = index;
        // An index outside the children hides every child.
        for (int i = 0; i < transform.childCount; i++)
            transform.GetChild(i).gameObject.SetActive(i == index);
    }
}

/// <summary>
/// An item of a DynamicInfinityList, drawn from its datum.
/// </summary>
public class DynamicInfinityItem : MonoBehaviour
{
    private object _Data;

    public object GetData()
    {
        return _Data;
    }

    public void SetData(object data)
    {
        _Data = data;
        // Each call to SetData redraws the item, even when the datum is unchanged.
        OnRenderer();
    }

    protected virtual void OnRenderer()
    {
    }
}

/// <summary>
/// Makes one item per datum under its content, reusing the items it made before.
/// </summary>
public class DynamicInfinityList : MonoBehaviour
{
    public DynamicInfinityItem _ItemPrefab;
    public Transform _Content;

    private readonly List<DynamicInfinityItem> _Items = new List<DynamicInfinityItem>();

    public void SetDataProvider(IList data)
    {
        // The pool only grows. Example: going from 5 data to 3 keeps 5 items and hides the last 2.
        while (_Items.Count < data.Count)
        {
            var item = Instantiate(_ItemPrefab, _Content);
            // Items are named after the prefab with their pool index, such as "Row_0".
            item.name = $"{_ItemPrefab.name}_{_Items.Count}";
            _Items.Add(item);
        }
        for (int i = 0; i < _Items.Count; i++)
        {
            _Items[i].gameObject.SetActive(i < data.Count);
            if (i < data.Count)
                _Items[i].SetData(data[i]);
        }
    }
}

public enum AssetBundleNames
{
    prefabs,
    textures,
}

public class AssetBundleManager : MonoSingleton<AssetBundleManager>
{
    public T LoadAsset<T>(AssetBundleNames bundle, string name) where T : Object
    {
        // The bundle name becomes a Resources folder. Example: textures with "Emoji_StarPoint"
        // loads "textures/Emoji_StarPoint".
        return Resources.Load<T>($"{bundle}/{name}");
    }
}
