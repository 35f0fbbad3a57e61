using UnityEngine;
using BackendClient;

namespace AssemblyCSharp
{	
	/// <summary>
	/// Its effect counts toward Alien bonuses only while IsUnlocked is true.
	/// </summary>
	public class Unlock : UnlockableVirtualGood
	{
        public Unlock() : base() {}

        /// <summary>
        /// The quantity of the item we need to reach to trigger
        /// </summary>
		public double QuantityNeeded
        {
          get;
          set;
        }
		
		/// <summary>
        /// The effect of this operation
		/// </summary>
		public Effect TheEffect
        {
          get;
          set;
        }
	}
}
