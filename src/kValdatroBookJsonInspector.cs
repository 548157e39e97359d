// Stand-in for the host app's ValdatroBook message builder: it gathers the functions that the next message asks the host to run.
public class kValdatroBookJsonInspector : kHostJsonInspector {
}
