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
	}
}
