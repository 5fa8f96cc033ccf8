public delegate void DestroyingDelegate();

// A popup that reports its own destruction through onDestroy.
public interface IDestroyingDelegate
{
    DestroyingDelegate onDestroy { get; set; }
}
