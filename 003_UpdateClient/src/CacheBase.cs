public interface CacheBase
{
}
