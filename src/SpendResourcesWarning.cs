/*
 * Runs whatever purchase callback was last stored in the shared static field when OK is pressed,
 * if one is set.
 */
using UnityEngine;

public class SpendResourcesWarning : MonoBehaviour
{
    public static ShopPanelView.AttemptToPurchaseCallback SpendResourcesCallback;

	public void OnOKButton()
    {
        if(SpendResourcesCallback != null)
        {
            SpendResourcesCallback();
        }
    }
}
