/// <summary>
/// Three kinds in declared order, Solo zero through GangWithVocal two.
/// </summary>
public enum CharacterType {
	Solo,
	Gang,
	GangWithVocal
}
