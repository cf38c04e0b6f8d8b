// Stand-in for I2 Localization's ScriptLocalization: there are no translation tables here, so a term is its own text.
namespace I2.Loc
{
    public static class ScriptLocalization
    {
        public static string Get(string term, bool fixForRightToLeft = true)
        {
            return term;
        }
    }
}
