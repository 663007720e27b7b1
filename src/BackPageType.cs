/*
 * Four cases, implicitly numbered 0 to 3 in the order declared.
 */
namespace Arawn
{
    public enum BackPageType { None, OpenEditor, Deleted, Login }
}
