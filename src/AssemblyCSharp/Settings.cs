/*
 * Serializes only the collection quantity, under the JSON key "collectionQuantity"; it defaults to
 * One, and Max is stored as -1.
 */
using BackendClient;
using Newtonsoft.Json;

namespace AssemblyCSharp
{
	[JsonObject(MemberSerialization = MemberSerialization.OptIn)]
	public class Settings
	{
		[JsonProperty("collectionQuantity")]
		public CollectionQuantity TheCollectionQuantity {get;set;}

		public enum CollectionQuantity{ One = 1,Ten = 10,OneHundred = 100, Max = -1 };

		public Settings ()
		{
			TheCollectionQuantity = CollectionQuantity.One;
		}
	}
}
