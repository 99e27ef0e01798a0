/*
 * Declares the empty class ThisPointer, which has no members.
 */
namespace vc.cppcli.modopts
{
    class ThisPointer
    {
    }
}
