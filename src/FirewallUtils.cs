/*
 * Empty abstract base whose protected constructor permits only derived instances.
 */
namespace Utils
{
    public abstract class FirewallUtils
    {
        protected FirewallUtils()
        {}
    }
}
