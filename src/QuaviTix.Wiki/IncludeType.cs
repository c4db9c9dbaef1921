/*
 * Lists the three kinds of page include: script file, script block, or stylesheet.
 */
namespace QuaviTix.Wiki
{
    enum IncludeType
    {
        ScriptFile,
        ScriptBlock,
        Stylesheet
    }
}
