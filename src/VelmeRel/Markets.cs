/*
 * Two market entries, zero and one, inside the VelmeRel namespace.
 */
namespace VelmeRel
{
    public enum Markets
    {
        Irancell,
        HamrahAval
    }
}
