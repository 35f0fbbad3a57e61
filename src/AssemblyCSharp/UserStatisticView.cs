/*
 * Shows a UserStatistic's name and value in two text fields. Null data leaves them unchanged, and
 * the direct cast throws for data of any other type.
 */
using UnityEngine;
using UnityEngine.UI;

namespace AssemblyCSharp
{
    public class UserStatisticView : AdapterView
    {
        public Text nameText;
        public Text valueText;

        public override void UpdateForData(object data)
        {
            if (data != null)
            {
                UserStatistic theStat = (UserStatistic)data;

                if (theStat != null)
                {              
                    nameText.text = theStat.Name;
                    valueText.text = theStat.TheValue;
                }
            }
        }
    }
}
