namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// Makes short random keys, and turns a key into the number it stands for and back.
    /// </summary>
    public interface IKeyGeneratorService
    {
        /// <summary>
        /// A random key that holds no reserved character.
        /// </summary>
        string GetRandomKey();

        /// <summary>
        /// The number a key stands for.
        /// </summary>
        int KeyToInt(string key);

        /// <summary>
        /// The key that stands for a number.
        /// </summary>
        string IntToKey(int number);
    }
}
