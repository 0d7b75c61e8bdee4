/*
 * Jar for Flour; it loads image JarFlour and adds "Flour" to the bowl.
 */
namespace Alone
{
    public class JarFlour : Jar
    {
        public JarFlour() : base("Flour")
        {
        }
    }
}
