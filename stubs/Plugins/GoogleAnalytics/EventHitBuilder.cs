// Stand-in for the Google Analytics v3 plug-in's EventHitBuilder (not available here): the category and action of an event hit.
public partial class EventHitBuilder
{
    internal string EventCategory = string.Empty;
    internal string EventAction = string.Empty;

    public EventHitBuilder SetEventCategory(string eventCategory)
    {
        EventCategory = eventCategory;
        return this;
    }

    public EventHitBuilder SetEventAction(string eventAction)
    {
        EventAction = eventAction;
        return this;
    }
}
