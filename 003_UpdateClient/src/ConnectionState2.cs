// How an install step ended: c (go on with the install), f (done, nothing more to do), l (canceled by the user),
// h (the package's document failed); the named values are the step's own outcomes.
public enum ConnectionState2
{
	Success,
	Done,
	Canceled,
	Aborted,
	Failed,
	Loaded,
	Redirected,
	c = Success,
	f = Done,
	l = Canceled,
	h = Aborted
}
