using UnityEngine;
using BackendClient;

namespace AssemblyCSharp
{
    /// <summary>
    /// Linked to its alien through MonsterShortCode rather than a direct reference.
    /// </summary>
    public class Manager : VirtualGood
    {
        public Manager() : base() {}

        /// <summary>
        /// Short code to quickly reference Monster
        /// </summary>
        public string MonsterShortCode
        {
            get;
            set;
        }
    }
}
