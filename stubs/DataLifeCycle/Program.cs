// Stand-in for DataLifeCycle.exe, a separate program of the product that Shell launches: it exits with
// the number it was given (1 or 0), so the auto-launch setting stays as it was.
namespace DataLifeCycle
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int code;
            return args.Length > 0 && int.TryParse(args[0], out code) == true ? code : 0;
        }
    }
}
