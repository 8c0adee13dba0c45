/*
 * Declares a parameterless delegate that creates and returns an IJsonWrapper instance.
 */
namespace LitJson
{
    public delegate IJsonWrapper WrapperFactory();
}
