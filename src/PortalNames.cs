/// <summary>
/// Four entries whose integer values follow declared order, zero to three.
/// </summary>
public enum PortalNames {
	Apple,
	Play,
	Bazaar,
	PlayBazaar
}
