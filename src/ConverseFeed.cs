/*
 * A serializable list of dialog lines, each with a position, a speaking character and its text.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ConverseFeed
{
	[Serializable]
	public class Feed
	{
		public Positions Pos;
		public Characters Character;
		public string Dialog;
	}

	public List<Feed> Dialog;
}
