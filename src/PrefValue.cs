using System;

/// <summary>
/// One stored player value: Value reads and writes PlayerPrefs through the given functions, and
/// every write raises OnValueChanged.
/// </summary>
public class PrefValue<T>
{
    public event Action<T> OnValueChanged;
    private readonly string key;
    private readonly Func<string, T> read;
    private readonly Action<string, T> write;

    public PrefValue(string key, Func<string, T> read, Action<string, T> write)
    {
        this.key = key;
        this.read = read;
        this.write = write;
    }

    public T Value
    {
        get { return read(key); }
        set
        {
            write(key, value);
            OnValueChanged?.Invoke(value);
        }
    }
}
