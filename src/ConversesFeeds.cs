/// <summary>
/// Only one named member, FirstConverse, which is also the default.
/// </summary>
public enum ConversesFeeds {
	FirstConverse
}
