using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using AssemblyCSharp;

/// <summary>
/// One row of an unlock table: up to UnlocksTableViewController.ColumnsPerRow unlocks, each
/// column showing the unlock's effect, the alien count it needs and whether it is unlocked.
/// Columns without an unlock in the row are hidden.
/// </summary>
public class UnlocksTableViewCell : UpdateableTableViewCell
{
    public static string QuantityNeededFormat = "x{0}";

    /// <summary>
    /// Per column, index = column; the arrays need ColumnsPerRow entries.
    /// </summary>
    public GameObject[] columns;
    public Text[] nameTexts;
    public Text[] quantityNeededTexts;
    public Image[] iconImages;
    /// <summary>
    /// Shown on a column whose unlock has been reached.
    /// </summary>
    public GameObject[] unlockedMarks;

    private List<Unlock> unlocks = new List<Unlock>();

    public override void UpdateForObject(object theObject)
    {
        unlocks.Clear();

        // A row is the List<VirtualGood> GameManager grouped the alien's unlocks into.
        if (theObject is IEnumerable<BackendClient.VirtualGood>)
        {
            foreach (BackendClient.VirtualGood good in (IEnumerable<BackendClient.VirtualGood>)theObject)
            {
                Unlock unlock = good as Unlock;
                if (unlock != null)
                {
                    unlocks.Add(unlock);
                }
            }
        }

        for (int column = 0; column < ColumnCount; column++)
        {
            Unlock unlock = column < unlocks.Count ? unlocks[column] : null;

            if (GetAt(columns, column) != null)
            {
                columns[column].SetActive(unlock != null);
            }

            if (unlock == null)
            {
                continue;
            }

            Text nameText = GetAt(nameTexts, column);
            if (nameText != null)
            {
                nameText.text = string.IsNullOrEmpty(unlock.Name) ? unlock.TheEffect.ToString() : unlock.Name;
            }

            Text quantityNeededText = GetAt(quantityNeededTexts, column);
            if (quantityNeededText != null)
            {
                quantityNeededText.text = string.Format(QuantityNeededFormat, ReadableNumber.GetShortNumber(unlock.QuantityNeeded, ProfilePanel.DecimalFormat));
            }

            Image iconImage = GetAt(iconImages, column);
            if (iconImage != null && !string.IsNullOrEmpty(unlock.IconURL))
            {
                Sprite sprite = SingletonBehaviour<ResourcesManager>.Instance.GetSpriteWithName(unlock.IconURL);

                if (sprite != null)
                {
                    iconImage.sprite = sprite;
                }
            }
        }

        UpdateUnlockedState();
    }

    void Update()
    {
        // Unlocks are reached while the row is shown.
        UpdateUnlockedState();
    }

    private void UpdateUnlockedState()
    {
        for (int column = 0; column < unlocks.Count && column < ColumnCount; column++)
        {
            bool isUnlocked = unlocks[column].IsUnlocked;

            Image iconImage = GetAt(iconImages, column);
            if (iconImage != null)
            {
                iconImage.color = isUnlocked ? Color.white : Color.gray;
            }

            GameObject unlockedMark = GetAt(unlockedMarks, column);
            if (unlockedMark != null && unlockedMark.activeSelf != isUnlocked)
            {
                unlockedMark.SetActive(isUnlocked);
            }
        }
    }

    private int ColumnCount
    {
        get { return UnlocksTableViewController.ColumnsPerRow; }
    }

    private static T GetAt<T>(T[] array, int index) where T : class
    {
        return array != null && index < array.Length ? array[index] : null;
    }
}
