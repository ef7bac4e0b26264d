/*
 * Prints a short walk through the Bridge type wrapper: it finds the runtime type of an object,
 * compares it with the cached string wrapper and checks assignability, then builds a 2D array
 * type, creates an int and parses an enum.
 */
using Bridge;

namespace Example
{
    public static class Program
    {
        public static void Main()
        {
            // The variable is typed as object, so the lookup on the next line has to report
            // string, the runtime type, rather than object.
            object text = "hello";
            var type = text.GetTypeOf();
            System.Console.WriteLine("runtime type of an object holding \"hello\": " + type.FullName);
            System.Console.WriteLine("same wrapper as TypeOf<string>.Type: " + type.Equals(TypeOf<string>.Type));
            System.Console.WriteLine("string is object: " + type.Is(Type.Of<object>()));
            System.Console.WriteLine("object is assignable from string: " + Type.Of<object>().IsAssignableFrom(type));

            var grid = Type.Of<double>().MakeArrayType(2);
            System.Console.WriteLine(grid.Name + " has rank " + grid.GetArrayRank() + " and elements of " + grid.ElementType.Name);

            System.Console.WriteLine("new int: " + Type.Of<int>().CreateInstance());
            System.Console.WriteLine("\"5\" as a DayOfWeek: " + Type.Of<System.DayOfWeek>().EnumParse<System.DayOfWeek>("5"));
        }
    }
}
