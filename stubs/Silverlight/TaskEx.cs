// A stand-in for the async targeting pack's TaskEx, not its code: it hands on to .NET's Task.Run.
namespace System.Threading.Tasks
{
    public static class TaskEx
    {
        public static Task Run(Action action)
        {
            return Task.Run(action);
        }
    }
}
