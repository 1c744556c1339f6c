// Stand-in for the sign-in plug-in: the connection result codes (the platform's numbers).
public enum GP_ConnectionResultCode
{
	SUCCESS = 0,
	SERVICE_MISSING = 1,
	SERVICE_VERSION_UPDATE_REQUIRED = 2,
	SERVICE_DISABLED = 3,
	SIGN_IN_REQUIRED = 4,
	SERVICE_INVALID = 9,
	DEVELOPER_ERROR = 10,
}
