/*
 * Base for the project's single-instance classes: Instance is made on first use and kept.
 */
namespace Util
{
    public class Singleton<T> where T : class, new()
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new T();
                }
                return instance;
            }
        }
    }
}
