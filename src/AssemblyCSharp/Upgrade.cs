using UnityEngine;
using BackendClient;

namespace AssemblyCSharp
{	
	/// <summary>
	/// A purchased effect. Alien counts its profit from several purchase lists, but its speed only
	/// from permanent ones.
	/// </summary>
	public class Upgrade : VirtualGood
	{
        public Upgrade() : base() {}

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
