using System;

namespace Ralvario.Quokka.Common.Utils;

/// <summary>
/// Fixed-width text layout for receipts; widths count printer columns, not characters.
/// </summary>
public static class FormatUtils
{
  /// <summary>
  /// split string into lines of lineWidth characters
  /// </summary>
  /// <param name="srcString"></param>
  /// <param name="lineWidth"></param>
  /// <returns></returns>
  public static string WrapLine(string srcString, int lineWidth)
  {
    // Example: "abcdefg" with width 3 gives "abc", newline, "def", newline, "g". A length that is
    // an exact multiple ends with a newline. An empty input gives "", and a width of 0 throws
    // DivideByZeroException.
    var dstString = "";
    for (var i = 0; i <= srcString.Length; i++)
    {
      var column = i % lineWidth;
      var wholeLinesLength = srcString.Length / lineWidth * lineWidth;
      if (i != 0 && i <= wholeLinesLength)
      {
        if (column == 0)
          dstString = dstString + srcString.Substring(i - lineWidth, lineWidth) + Environment.NewLine;
      }
      else if (i > wholeLinesLength)
      {
        dstString += srcString.Substring(i - 1);
        break;
      }
    }

    return dstString;
  }

  /// <summary>
  /// frontend expected [1-7] for DayOfWeek ,but DotNet support [0=Sunday,1-6=Monday-Saturday],so have to convert
  /// </summary>
  /// <param name="dateTime"></param>
  /// <returns></returns>
  public static int DayOfWeek1_7(DateTime dateTime)
  {
    // Example: Sunday (0) becomes 7, and Monday to Saturday keep 1 to 6.
    var num = (int)dateTime.DayOfWeek;
    return num != 0 ? num : 7;
  }

  /// <summary>
  /// generate how many space occupation
  /// </summary>
  /// <param name="length">how many space we have to print</param>
  /// <returns></returns>
  public static string PrintLengthFormat(int length)
  {
    // A negative length gives a plain placeholder with no padding.
    if (length < 0)
    {
      return "{0}";
    }

    // Composite format padding counts characters rather than print width, so CJK text comes out
    // wider than length.
    return "{0,-" + length + "}";
  }

  /// <summary>
  /// calculate the actual width occupied by the text in the printer
  /// Chinese characters take up 2 characters, English characters take up 1 character
  /// </summary>
  /// <param name="text">text</param>
  /// <returns>actual width occupied</returns>
  public static int GetPrintWidth(string text)
  {
    if (string.IsNullOrEmpty(text))
      return 0;

    int width = 0;
    // Counts UTF-16 units, so each half of a surrogate pair counts as width 1.
    foreach (char c in text)
    {
      // Chinese characters take up 2 characters
      if ((c >= '\u4E00' && c <= '\u9FFF') || // CJK unified characters
          (c >= '\u3040' && c <= '\u309F') || // Hiragana
          (c >= '\u30A0' && c <= '\u30FF') || // Katakana
          (c >= '\uFF00' && c <= '\uFFEF') || // Fullwidth forms
          (c >= '\u3000' && c <= '\u303F'))   // CJK symbols and punctuation
      {
        width += 2;
      }
      else
      {
        width += 1;
      }
    }
    return width;
  }

  /// <summary>
  /// print layout: left aligned + right aligned, right aligned
  /// </summary>
  /// <param name="leftStr">left text (such as: item name)</param>
  /// <param name="rightStr">right text (such as: price)</param>
  /// <param name="totalWidth">total width (default 20)</param>
  /// <returns>formatted text</returns>
  public static string AlignLeftRight(string leftStr, string rightStr, int totalWidth = 20)
  {
    int leftWidth = GetPrintWidth(leftStr);
    int rightWidth = GetPrintWidth(rightStr);

    // When the two parts do not fit, they are joined with no space and the line overflows instead
    // of being truncated.
    if (leftWidth + rightWidth < totalWidth)
    {
      // calculate the number of spaces that need to be filled
      int paddingLength = totalWidth - leftWidth - rightWidth;
      // Example: "Tea" plus "3.50" at width 20 puts 13 spaces in between.
      return leftStr + new string(' ', paddingLength) + rightStr;
    }

    return leftStr + rightStr;
  }

  /// <summary>
  /// print layout: left aligned + right aligned, right aligned
  /// </summary>
  /// <param name="leftStr">left text (such as: item name)</param>
  /// <param name="rightStr">right text (such as: price)</param>
  /// <param name="totalWidth">total width</param>
  /// <returns>formatted text</returns>
  public static string AlignRight(string leftStr, string rightStr, int totalWidth)
  {
    int leftWidth = GetPrintWidth(leftStr);
    int rightWidth = GetPrintWidth(rightStr);

    // calculate the total width that the text needs
    int requiredWidth = leftWidth + rightWidth;
    if (requiredWidth < totalWidth)
    {
      // calculate the number of spaces that need to be filled
      int paddingLength = totalWidth - requiredWidth;
      return leftStr + new string(' ', paddingLength) + rightStr;
    }

    return leftStr + rightStr;
  }

  /// <summary>
  /// print layout: center
  /// </summary>
  /// <param name="text">text to be centered</param>
  /// <param name="totalWidth">total width</param>
  /// <returns>formatted text</returns>
  public static string AlignCenter(string text, int totalWidth)
  {
    int textWidth = GetPrintWidth(text);
    if (textWidth >= totalWidth)
      return text;

    // Only left padding is added; odd gaps round down. Example: width 4 text in 11 columns gets 3
    // spaces.
    int leftPadding = (totalWidth - textWidth) / 2;
    return new string(' ', leftPadding) + text;
  }

  /// <summary>
  /// print layout: left aligned
  /// </summary>
  /// <param name="text">text</param>
  /// <param name="totalWidth">total width</param>
  /// <returns>formatted text</returns>
  public static string PadLeft(string text, int totalWidth)
  {
    // Pads on the right, leaving the text left aligned; text that is too wide comes back
    // unchanged.
    int textWidth = GetPrintWidth(text);
    if (textWidth >= totalWidth)
      return text;

    int paddingLength = totalWidth - textWidth;
    return text + new string(' ', paddingLength);
  }

  /// <summary>
  /// print layout: right aligned
  /// </summary>
  /// <param name="text">text</param>
  /// <param name="totalWidth">total width</param>
  /// <returns>formatted text</returns>
  public static string PadRight(string text, int totalWidth)
  {
    // Pads on the left, leaving the text right aligned.
    int textWidth = GetPrintWidth(text);
    if (textWidth >= totalWidth)
      return text;

    int paddingLength = totalWidth - textWidth;
    return new string(' ', paddingLength) + text;
  }

  /// <summary>
  /// calculate the number of spaces needed to fill between left and right text
  /// </summary>
  /// <param name="leftStr">left text</param>
  /// <param name="rightStr">right text</param>
  /// <param name="totalWidth">total width</param>
  /// <returns>number of spaces needed to fill</returns>
  public static int GetPaddingLength(string leftStr, string rightStr, int totalWidth)
  {
    int leftWidth = GetPrintWidth(leftStr);
    int rightWidth = GetPrintWidth(rightStr);

    // Returns -1, not 0, when there is no room for even one space.
    if (leftWidth + rightWidth >= totalWidth)
      return -1;

    return totalWidth - leftWidth - rightWidth;
  }

  /// <summary>
  /// Column 1 is left aligned, while columns 2 and 3 get their padding in front and are right
  /// aligned. Example: "Tea", "2", "7.00" gives "Tea" and 17 spaces, then 3 spaces and "2", then 12
  /// spaces and "7.00". Overlong columns push the later ones right.
  /// </summary>
  public static string FormatThreeColumns(string col1, string col2, string col3, int width1 = 20, int width2 = 4, int width3 = 16)
  {
    // calculate the actual width of each column (considering Chinese characters)
    int col1ActualWidth = GetPrintWidth(col1);
    int col1PadRight = width1 - col1ActualWidth;
    if (col1PadRight < 0) col1PadRight = 0;

    int col2ActualWidth = GetPrintWidth(col2);
    int col2PadRight = width2 - col2ActualWidth;
    if (col2PadRight < 0) col2PadRight = 0;

    int col3ActualWidth = GetPrintWidth(col3);
    int col3PadRight = width3 - col3ActualWidth;
    if (col3PadRight < 0) col3PadRight = 0;

    return col1 + new string(' ', col1PadRight) + new string(' ', col2PadRight) + col2 + new string(' ', col3PadRight) + col3;
  }
}
