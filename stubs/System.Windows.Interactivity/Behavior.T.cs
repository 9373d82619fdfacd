// Stands in for System.Windows.Interactivity.Behavior<T> (Expression Blend SDK, System.Windows.Interactivity.dll),
// which no package source here serves: a behaviour with a typed AssociatedObject.
namespace System.Windows.Interactivity
{
    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected new T AssociatedObject => (T)base.AssociatedObject;
    }
}
