/*
 * Enum with a single case, Login, which takes the value 0.
 */
namespace Arawn.Modules.Cryptography
{
    public enum AskPasswordPageType { Login }
}
