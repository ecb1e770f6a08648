/// <summary>
/// State passed between steps of the lexer's state machine.
/// </summary>
class FsmContext
{
    public bool Return = false;
    public int NextState = 0;
    public Lexer L = null;
    public int StateStack;
}

/// <summary>
/// The lexer whose state FsmContext carries; nothing reads its members.
/// </summary>
class Lexer
{
}
