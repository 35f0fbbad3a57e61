/*
 * Turns this object's Grayscale image effect on or off when AlienTableViewCell raises its
 * grayscale event for the name held in AlienName, listening only while the component is enabled.
 */
using UnityEngine;

using UnityStandardAssets.ImageEffects;

public class AlienGrayscaleManager : MonoBehaviour
{

    public string AlienName;

    Grayscale grayscale;

    // Use this for initialization
    void Awake()
    {
        grayscale = GetComponent<Grayscale>();
    }

    private void OnEnable()
    {
        AlienTableViewCell.OnShouldImageBeGrayScale += AlienView_OnShouldImageBeGrayScale;
    }

    void AlienView_OnShouldImageBeGrayScale(string alienName, bool shouldBeGrayScale)
    {
        // Events with an empty name, a missing Grayscale component or another alien's name are
        // ignored.
        if (string.IsNullOrEmpty(alienName) == false && grayscale != null && alienName == AlienName)
        {
            grayscale.enabled = shouldBeGrayScale;
        }
    }

    private void OnDisable()
    {
        AlienTableViewCell.OnShouldImageBeGrayScale -= AlienView_OnShouldImageBeGrayScale;
    }
}
