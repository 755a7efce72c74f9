namespace DataType {
	/// <summary>
	/// One player's entry of a sport's leaderboard, as Login and WebManager read it from the server.
	/// A struct: both reuse one variable and add a copy of it to their lists.
	/// </summary>
	public struct Sports {
		public string title;
		public string Score;
		public string best_score;
		public string goldMedalNum;
		public string avatar;
		public string nick_name;
		public string nationality;
	}
}
