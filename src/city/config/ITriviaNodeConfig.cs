/*
 * Config for a node that carries trivia, exposing only its trivia key as a string.
 */
namespace fenlevio.city.config
{
    public interface ITriviaNodeConfig
    {
        string GetTriviaKey();
    }
}
