/*
 * Pairs a display string in one class with an integer in the other under the same three member
 * names.
 */
namespace NorbeRex.SharedResources.Consts
{
    public static class ConstDeviseName
    {
        public const string Granat2 = "GT Panel";
        public const string GtLink = "GT Link";
		public const string Mercury = "Falcon";

    }

    public static class ConstVerApp
    {
        public const int Granat2 = 10;
        public const int GtLink = 1;
		public const int Mercury = 1;
    }
}
