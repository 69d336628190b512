public enum ShopItems {
	ItemCoin,
	ItemGem,
	ItemMusic,
	Subscrib
}
