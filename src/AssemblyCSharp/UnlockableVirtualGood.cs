/*
 * Virtual good with an IsUnlocked flag, which Alien checks before it applies an unlock's
 * multiplier.
 */
using UnityEngine;
using BackendClient;

namespace AssemblyCSharp
{	
	public class UnlockableVirtualGood : VirtualGood
	{ 
        public UnlockableVirtualGood(): base() {}


        public bool IsUnlocked
        {
            get;
            set;
        }
	}
}
