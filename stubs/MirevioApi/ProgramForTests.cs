// Stand-in for the MIREVIO backend API: makes its Program visible to the tests, which host it in-process.
public partial class Program
{
}
