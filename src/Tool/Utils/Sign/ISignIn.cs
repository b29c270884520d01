/*
 * The check-in record's interface; SignIn implements it and its callers use SignIn directly.
 */
namespace Tool.Utils.Sign
{
    public interface ISignIn
    {
    }
}
