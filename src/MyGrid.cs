namespace MegaPart
{

}
