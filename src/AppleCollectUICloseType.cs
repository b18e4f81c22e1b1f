/*
 * How a harvest popup was closed, passed to its close handler.
 */
public enum AppleCollectUICloseType
{
    sellSuccess
}
