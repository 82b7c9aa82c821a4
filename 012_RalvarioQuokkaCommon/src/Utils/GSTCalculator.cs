/*
 * GST at a percent rate: inclusive 110 at 10 gives about 10; exclusive 100 gives 10.
 */
namespace Ralvario.Quokka.Common.Utils;

public class GSTCalculator
{
  public static decimal calcGST(decimal amount, decimal gstRate, bool priceIncludesGST)
  {
    if (priceIncludesGST)
    {
      return amount * (decimal.One - decimal.One / (decimal.One + gstRate / 100));
    }
    else
    {
      return amount * gstRate / 100;
    }
  }
}
