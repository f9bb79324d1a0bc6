using System.Collections.Generic;

public class TransportHandler
{
    /// <summary>
    /// Gets or sets a list of all transport objects currently transported during busparts.
    /// </summary>
    public List<ResourceModelScript> Items { get; set; }

    /// <summary>
    /// Constructor.
    /// </summary>
    public TransportHandler()
    {
        // Starts empty rather than null, so callers can add items straight away.
        Items = new List<ResourceModelScript>();
    }
}
