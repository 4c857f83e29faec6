/*
 * Names three choices, Source, Target and Current, for cancelling an audio fade.
 */
namespace PhantomEngine2D.AudioManagers
{
    public enum FadeCancelOptions
    {
        Source,
        Target,
        Current
    }
}
