/*
 * Holds one integer, given at construction and publicly changeable afterward.
 */
namespace ServiceConfig.Controller
{
    class GgpGamerStatDisplayOrder
    {
        public int value;

        public GgpGamerStatDisplayOrder(int v)
        {
            value = v;
        }
    }
}
