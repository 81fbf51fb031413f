public class DemolitionInputs : InputManager
{
}
