/*
 * Jar for Rice; the bowl's AddIngredient refuses "Rice" and never stores it.
 */
namespace Alone
{
    public class JarRice : Jar
    {
        public JarRice() : base("Rice")
        {
        }
    }
}
