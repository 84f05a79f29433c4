/*
 * Declares an internal class whose only member is an empty public constructor.
 */
namespace IxbeZo
{
    class CEnum
    {
        public CEnum()
        {
        }
    }
}
