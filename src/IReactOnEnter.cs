/*
 * Implemented by whatever reacts when it comes within a hanni's range: hanni calls React on it
 * every frame that it stays in range.
 */
public interface IReactOnEnter
{
    void React();
}
