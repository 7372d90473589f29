/*
 * Three simulation levels a cullable behaviour can be switched between: none, static and full.
 */
namespace fenlevio.gameplay
{
    public interface ICullableBehaviour
    {
        void SetNotSimulated();
        void SetStaticSimulated();
        void SetFullSimulated();
    }
}
