// Stand-in for Draretec.TYEncrypt, the encoder of the game server's protocol: Base64 of the UTF-8 text.
using System;
using System.Text;

namespace Draretec
{
	public static class TYEncrypt
	{
		public static string Encode(string str)
		{
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(str));
		}

		/// <summary>The server side's decoding; a '+' that a query string turned into a space is put back.</summary>
		public static string Decode(string str)
		{
			return Encoding.UTF8.GetString(Convert.FromBase64String(str.Replace(' ', '+')));
		}
	}
}
