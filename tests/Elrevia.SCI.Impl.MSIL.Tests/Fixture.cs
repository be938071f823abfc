using System;
using System.Collections.Generic;

// Types the tests read back through the model of this very assembly.
namespace Fixture.Shapes
{
    public class Account
    {
        public int Balance;
        public string Deposit(int amount) { return null; }
    }

    public interface IShape
    {
        double Area();
    }

    public class Square : IShape
    {
        public double Area() { return 0; }
    }

    public class Box
    {
        public int Width { get { return 0; } set { } }
        public event EventHandler Changed;
    }

    public class Pair<TKey, TValue>
    {
        public List<TValue> Rest;
    }
}

// Types of the namespace Fixture itself, kept out of Fixture.Shapes whose classes a test lists.
namespace Fixture
{
    public class Tile : Shapes.Square
    {
    }

    public abstract class Panel : Shapes.Square
    {
    }

    public enum Tint : byte
    {
        Red = 1
    }
}

// A type in no namespace: the assembly's root namespace lists it.
public class Globe
{
}
