/// <summary>
/// An empty base class with two subclasses that add no members.
/// </summary>
public class EssenceTypeBase
{

}

public class HaveAddStatEssenceType : EssenceTypeBase
{
}

public class UseDamageEssenceType : EssenceTypeBase
{
}
