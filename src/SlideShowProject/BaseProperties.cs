/*
 * Base for property groups that reset themselves to defaults through Init.
 */
namespace SlideShowProject
{
    public abstract class BaseProperties
    {
        public abstract void Init();
    }
}
