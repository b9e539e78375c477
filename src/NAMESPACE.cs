/*
 * Declares an empty internal class in this namespace, with no members.
 */
namespace RaltaLia.Instruments.BraleTra
{
    internal class NAMESPACE
    {
        public NAMESPACE()
        {
        }
    }
}
