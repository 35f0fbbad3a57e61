/*
 * Describes a multiplier carried by an upgrade or unlock: its type, its amount and a target short
 * code. Alien compares that code against its own code or the all-aliens code. ToString builds a
 * label from the type and amount.
 */
using BackendClient;

namespace AssemblyCSharp
{
    public class Effect
    {
        /// <summary>
        /// The multiplier
        /// </summary>
        public double Amount
        {
            get;
            set;
        }
        // SpeedMultiplier, ProfitMultiplier
        public EffectType TheEffectType
        {
            get;
            set;
        }
        // monster
        public string TargetShortCode
        {
            get;
            set;
        }
        public enum EffectType
        {
            SpeedMultiplier, ProfitMultiplier, RelicBonusPercentage, TimeWarp, AdBonusBoost, AdDurationBoost, ClaimRelics, AlienDiscount, Quantity
        }
        public override string ToString()
        {
            string returnString = string.Empty;

            switch (TheEffectType)
            {
                case EffectType.SpeedMultiplier:
                    returnString = "Supply Rate";
                    break;

                case EffectType.ProfitMultiplier:
                    returnString = "Profit Increase";
                    break;
                case EffectType.AlienDiscount:
                    returnString = "Alien Prices";
                    break;

                default:
                    break;
            }

            // Types without a case leave the label empty, so TimeWarp with amount 2 yields " x2",
            // while SpeedMultiplier with amount 3 yields "Supply Rate x3".
            return string.Format(returnString + " x" + Amount);
        }
    };
}
