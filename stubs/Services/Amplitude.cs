// Stand-in for the Amplitude analytics SDK: no service is called; the events are kept for the host.
using System.Collections.Generic;
using System.Linq;

public class Amplitude
{
    public static Amplitude Instance { get; } = new Amplitude();

    public bool logging;

    /// <summary>
    /// Each logged event: its type, then its properties as "key=value".
    /// </summary>
    public List<string> Events { get; } = new List<string>();

    /// <summary>
    /// There is no service to connect to.
    /// </summary>
    public void init(string apiKey)
    {
    }

    public void logEvent(string eventType)
    {
        Events.Add(eventType);
    }

    public void logEvent(string eventType, IDictionary<string, object> eventProperties)
    {
        Events.Add(eventType + " " + string.Join(", ", eventProperties.Select(p => p.Key + "=" + p.Value)));
    }
}
