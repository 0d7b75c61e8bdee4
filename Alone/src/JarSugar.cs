/*
 * Jar for Sugar; it loads image JarSugar and adds "Sugar" to the bowl.
 */
namespace Alone
{
    public class JarSugar : Jar
    {
        public JarSugar()
            : base("Sugar")
        {
        }
    }
}
