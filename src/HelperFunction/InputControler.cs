using UnityEngine;
namespace HelperFunction
{
		public class InputControler : MonoBehaviour { //Mozna powiedziec z niej, ale jest to Helper nie klasa z logika gry
			private Vector2 inputPosition;
			/// <summary>
			/// On mobile this reads touch 0, which requires at least one active touch.
			/// </summary>
			public Vector2 getPosition{
				get{
					if(Application.isMobilePlatform){
						getMobileIputPosition();
					}
					if(!Application.isMobilePlatform){
						getNotMobileIputPosition();
					}
					return inputPosition;
				}
			}
			void getMobileIputPosition(){
				inputPosition = Input.GetTouch(0).position;
			}
			void getNotMobileIputPosition(){
				inputPosition = Input.mousePosition;
			}
		}
}
