using System.Collections.Generic;
using Newtonsoft.Json;

namespace BackendClient
{
    /// <summary>
    /// The game's catalog of virtual goods, read from a JSON array of VirtualGood objects.
    /// </summary>
    public class Game
    {
        private List<VirtualGood> virtualGoods;

        public Game(string catalogJson)
        {
            virtualGoods = string.IsNullOrEmpty(catalogJson) ? null : JsonConvert.DeserializeObject<List<VirtualGood>>(catalogJson);

            if (virtualGoods == null)
            {
                virtualGoods = new List<VirtualGood>();
            }
        }

        public List<VirtualGood> VirtualGoods
        {
            get { return virtualGoods; }
        }

        /// <summary>
        /// Every catalog good of that category, in catalog order.
        /// </summary>
        public List<VirtualGood> GetVirtualGoodsForCategory(string category)
        {
            return virtualGoods.FindAll(x => x.Category == category);
        }

        /// <summary>
        /// The catalog good with that product id, or null.
        /// </summary>
        public VirtualGood GetVirtualGoodWithIAPID(string iapId)
        {
            return virtualGoods.Find(x => x.IAPID == iapId);
        }
    }
}
