/*
 * Template token kinds: code to run, an expression to evaluate, or literal text.
 */
namespace XLua.TemplateEngine
{
    public enum TokenType
    {
        Code,
        Eval,
        Text,
    }
}
