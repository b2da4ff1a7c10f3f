// Stand-in for the Wwise sound engine's event (AK.Wwise.Event): there is no sound device here,
// so posting an event logs it.
namespace AK.Wwise
{
    public class Event
    {
        public string Name;

        public void Post(UnityEngine.GameObject gameObject)
        {
            UnityEngine.Debug.Log("Wwise: " + Name + " posted on " + gameObject.name);
        }
    }
}
