/*
 * Subclass of SimpleObject that passes "Car" to its base constructor and adds nothing else.
 */
using PixelEngine;

namespace Alone
{
    public class Car : AdventureLib.SimpleObject
    {
        public Car()
            : base("Car")
        {
        }
    }
}
