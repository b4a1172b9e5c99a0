/*
 * Acts as one row of the weapon list in a recycling scroller. SetData fills the row with stars,
 * the icon, the selection state and a "new" tag. It also stores the click callback. Selecting the
 * row clears its "new" mark from the saved pool and reports the selection through that callback.
 */
using EnhancedUI.EnhancedScroller;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WuQiCellView : EnhancedScrollerCellView
{
    private Action<int> _event_click;
    public Toggle toggle;
    public WuQiIcon icon;
    public GameObject newTag;
    public GameObject[] stars;

    private bool _onCache;
    private int _dataIndex_cache;

    void Start()
    {
        toggle.onValueChanged.AddListener(OnSelected);
    }

    public void SetData(int p_dataIndex, ToggleGroup p_group, FuWuQiProperty p_data, Action<int> p_event)
    {
        for (int i = 0; i < stars.Length; i++)
        {
            // One star is shown per entry in hasProperty, up to the number of star objects.
            stars[i].SetActive(i < p_data.hasProperty.Length);
        }

        // The index is stored before isOn changes. If that change fires OnSelected, the handler
        // then works on this row's index.
        _dataIndex_cache = p_dataIndex;
        // The row starts selected only if it is the currently equipped weapon.
        toggle.isOn = GameDataManager.Instance.gameData.FUWUQI_ID == p_dataIndex;
        toggle.group = p_group;

        icon.SetIcon((WuQiType)p_data.PROPERTY_TYPE);
        newTag.SetActive(GameDataManager.Instance.gameData.FUWUQI_NEW_POOL.Contains(p_dataIndex));

        _event_click = p_event;
    }


    public void OnSelected(bool p_on)
    {
        if (p_on)
        {
            // Removing the index from FUWUQI_NEW_POOL keeps the tag hidden when the row is
            // recycled and filled again.
            if (GameDataManager.Instance.gameData.FUWUQI_NEW_POOL.Contains(_dataIndex_cache))
            {
                newTag.SetActive(false);
                GameDataManager.Instance.gameData.FUWUQI_NEW_POOL.Remove(_dataIndex_cache);
            }

            if (_event_click != null)
            {
                // The callback receives the base class's dataIndex.
                _event_click(dataIndex);
            }
        }
    }
}
