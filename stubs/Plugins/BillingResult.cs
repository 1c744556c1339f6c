// Stand-in for the billing plug-in: the store's answer, a response code where 0 means success.
public class BillingResult
{
	public int Response;

	public BillingResult(int response)
	{
		Response = response;
	}

	public bool IsSuccess
	{
		get { return Response == 0; }
	}
}
