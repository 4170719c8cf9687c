/*
 * Stand-in for the hidden-string runtime that the product's protection tool adds when the product
 * is built. It decodes nothing: each call returns a marker that names the accessor and the entry
 * asked for, such as "[bc:-512174409]", so whatever depends on a hidden string cannot reach its
 * result.
 */
public static class Module1
{
    public static T az<T>(int entry) => Marker<T>(nameof(az), entry);

    public static T ba<T>(int entry) => Marker<T>(nameof(ba), entry);

    public static T bb<T>(int entry) => Marker<T>(nameof(bb), entry);

    public static T bc<T>(int entry) => Marker<T>(nameof(bc), entry);

    public static T bd<T>(int entry) => Marker<T>(nameof(bd), entry);

    private static T Marker<T>(string accessor, int entry) => (T)(object)$"[{accessor}:{entry}]";
}
