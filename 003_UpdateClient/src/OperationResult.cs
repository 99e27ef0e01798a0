public class OperationResult
{
	public Result a;
}
