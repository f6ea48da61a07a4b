using System.Text;
using System.Runtime.InteropServices;

namespace CalleRo
{	
	static class clsIniFile
	{

		[DllImport( "kernel32" )]
		private static extern long WritePrivateProfileString(string section, string key, string val,string filePath);

		[DllImport( "kernel32" )]
		private static extern int GetPrivateProfileString(string section,string key, string def, StringBuilder retVal, int size, string filePath);

		public static long WriteIniValue(string path, string section, string key, string value)
		{
			return WritePrivateProfileString(section, key, value,path);
		}

		public static string ReadIniValue(string path, string section, string key)
		{
			StringBuilder temp = new StringBuilder(255);
			int i = GetPrivateProfileString(section, key, "", temp, 255, path);
			if(i>0)
			{
			  return temp.ToString();
			}
			
			return "";
		}
	}
}
