namespace CalleRo
{
    class Global
    {
		public static string Version;
		public static string StartCode;
		public static string Bde1 = "";
		public static string Bde2 = "";
		public static string Bde3 = "";
    }
}
