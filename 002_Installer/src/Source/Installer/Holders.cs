public sealed class NameHolder
{
}

public sealed class NoteHolder
{
}

public sealed class ValueHolder
{
}

public sealed class TextHolder
{
}

internal sealed class LabelHolder
{
}
