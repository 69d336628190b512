/// <summary>
/// Twenty-one items numbered in declared order, so inserting one shifts every later value.
/// </summary>
public enum ShopItems {
	ItemCoin,
	ItemGem,
	ItemStar,

	ItemGem20,
	ItemGem50,
	ItemGem130,
	ItemGem400,
	ItemGem900,
	ItemAdFree,

	ItemCoin20,
	ItemCoin50,
	ItemCoin130,
	ItemCoin400,
	ItemCoin900,
	ItemVip,
	ItemHint,
	ItemBlit,
	ItemShortBlit,
	ItemOneToHundred,
	ItemMusic,
	Subscrib
}
