/*
 * Looks up a fixed weight value for a steel bar diameter. Only the sixteen listed diameters, from
 * 6 to 50, have an entry. Any other value, for example 24, falls to the default and returns 0, so
 * callers get 0 both for a missing size and for no weight.
 */
namespace CalveFen.DesignTool
{
   public class Design
    {
       public static double SteelBarWeight(int dimeter)
       {
           switch (dimeter)
           {
               case 6:
                   return 0.222;
               case 8:
                   return 0.395;
               case 10:
                   return 0.617;
               case 12:
                   return 0.888;
               case 14:
                   return 1.210;
               case 16:
                   return 1.580;
               case 18:
                   return 2.000;
               case 20:
                   return 2.470;
               case 22:
                   return 2.980;
               case 25:
                   return 3.850;
               case 28:
                   return 4.830;
               case 32:
                   return 6.310;
               case 36:
                   return 7.990;
               case 40:
                   return 9.870;
               case 50:
                   return 15.420;
              default :
                   return 0;
           }

       }
    }
}
