namespace fenlevio.foundation
{
    /// <summary>
    /// Classes that implement this, must keep track of of animations via
    /// <see cref="IBehaviour.FadeInAnimation"/> ,
    /// <see cref="IBehaviour.FadeOutAnimation"/> or
    /// such and then toggle <see cref="DidAppear"/>.
    /// This will then give feedback to the modal sccene engine via modal screen scene roots this
    /// behaviour is attached to and keep track when open animation end.
    /// </summary>
    public interface IAnimationStatusReporter
    {
        /// <summary>
        /// Becomes true once the open animation has finished.
        /// </summary>
        bool DidAppear { get; }
    }
}
