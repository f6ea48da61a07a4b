/*
 * Empty internal class with no state and only a parameterless constructor.
 */
namespace Mibelix.Syleno.Charts.Classes
{
    class MyHistory
    {
        public MyHistory()
        {
            
        }

    }
}
