// The host's `event NAME [ARG]`: broadcasts an event that only parts of the game not in this code
// send. An event not ending in _NoArgs carries a new NAME + "Args" object of the game; ARG, when
// given, goes into its first string field.
using System;
using System.Linq;
using System.Reflection;

public static class GameEvents
{
    public static void Broadcast(string name, string arg)
    {
        var type = Enum.Parse<GameEventType>(name);
        if (name.EndsWith("_NoArgs"))
        {
            EventCentre.Broadcast(type);
            return;
        }
        var argsType = typeof(EventCentre).Assembly.GetTypes().First(t => t.Name == name + "Args");
        object args = Activator.CreateInstance(argsType);
        var field = argsType.GetFields().FirstOrDefault(f => f.FieldType == typeof(string));
        if (arg != null && field != null)
            field.SetValue(args, arg);
        typeof(EventCentre).GetMethods()
            .First(m => m.Name == "Broadcast" && m.IsGenericMethod)
            .MakeGenericMethod(argsType)
            .Invoke(null, new[] { type, args });
    }
}
