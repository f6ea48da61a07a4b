/*
 * Static helpers for hex strings: even-length padding, int and hex conversion, nibble checksums by
 * Luhn and XOR, and a decimal-digit check.
 */
using System;

namespace CalleRo {
  public class Helper {
    public static String Rfill(String input, String fill) {
      if (input.Length % 2 != 0) {
        input += fill;
      }
      return input;
    }

    public static String Lfill(String input, String fill) {
      if (input.Length % 2 != 0) {
        input = fill + input;
      }
      return input;
    }

    public static String IntToHex(int input) {
      return IntToHex(input, false);
    }

    public static String IntToHex(int input, bool padding) {
      String result = Convert.ToString(input, 16).ToUpper();
      if (padding && result.Length == 1) {
        result = "0" + result;
      }
      return result;
    }

    public static int HexToInt(String input) {
      return Convert.ToInt32(input, 16);
    }

    public static int DecToInt(String input) {
      return Convert.ToInt32(input, 10);
    }

    /// <summary>
    /// Recursive digit sum in base 10, e.g. 16 gives 1 + 6 = 7.
    /// </summary>
    public static int SumOfDigits(int i) {
      if (i < 10) {
        return i;
      }
      return SumOfDigits(i / 10) + i % 10;
    }

    /// <summary>
    /// Adding 16 forces a five-bit string whose leading 1 is dropped, leaving four bits: 5 becomes
    /// 21, "10101", then "0101".
    /// </summary>
    public static String ToBin(int i) {
      String bin = Convert.ToString(i + 16, 2);
      return bin.Substring(1, 4);
    }

    /// <summary>
    /// Each character is a hex nibble; odd positions are doubled and digit-summed, even ones added
    /// as is for version 1 or digit-summed otherwise. The result tops the sum up to a multiple of
    /// 10: "123" sums 1 + 4 + 3 = 8 and gives "2".
    /// </summary>
    public static String CompLuhn(String input, int version) {
      int sum = 0;
      for (int i = 0; i < input.Length; i++) {
        if ((i % 2) != 0) {
          sum += SumOfDigits(2 * (HexToInt(input.Substring(i, 1))));
        }
        else {
          if (version == 1) {
            sum += HexToInt(input.Substring(i, 1));
          }
          else {
            sum += SumOfDigits(HexToInt(input.Substring(i, 1)));
          }
        }
      }
      sum = sum % 10;
      if (sum != 0) {
        sum = 10 - sum;
      }
      return IntToHex(sum);
    }

    public static String CompLuhn(String input) {
      return CompLuhn(input, 2);
    }

    public static String CompXor(String input) {
      int result = 0;
      for (int i = 0, n = input.Length; i < n; i++) {
        result ^= Convert.ToInt32(input.Substring(i, 1), 16);
      }
      return IntToHex(result);
    }

    /// <summary>
    /// True when every character parses in base 10, and also for an empty string.
    /// </summary>
    public static bool BcdOk(String input) {
      try {
        for (int i = 0; i < input.Length; i++)
          DecToInt(input.Substring(i, 1));
      }
      catch (Exception) {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Characters above 0x7F are skipped, and codes are not padded.
    /// </summary>
    public static String ToHex(String input) {
      String result = "";
      for (int i = 0; i < input.Length; i++) {
        if (input[i] < 0x80) {
          result += IntToHex(input[i]);
        }
      }
      return result;
    }
  }
}
