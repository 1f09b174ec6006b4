using System.Collections;

// Wraps a coroutine so it can be stopped from outside: after Abort it ends at its next step.
public class AbortableEnumerator : IEnumerator
{
    private IEnumerator enumerator;
    private bool isAborted = false;

    public AbortableEnumerator(IEnumerator enumerator)
    {
        this.enumerator = enumerator;
    }

    public void Abort()
    {
        isAborted = true;
    }

    public object Current
    {
        get { return enumerator.Current; }
    }

    public bool MoveNext()
    {
        return !isAborted && enumerator.MoveNext();
    }

    public void Reset()
    {
        enumerator.Reset();
    }
}
